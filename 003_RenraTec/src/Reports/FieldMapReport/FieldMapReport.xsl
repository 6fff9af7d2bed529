<?xml version="1.0" encoding="utf-8"?>
<!-- Field Map Report: every value of the report's XML in a table under the title. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform" xmlns:fo="http://www.w3.org/1999/XSL/Format">
  <xsl:template match="/">
    <fo:root>
      <fo:layout-master-set>
        <fo:simple-page-master master-name="page" page-width="8.5in" page-height="11in" margin="0.5in">
          <fo:region-body/>
        </fo:simple-page-master>
      </fo:layout-master-set>
      <fo:page-sequence master-reference="page">
        <fo:flow flow-name="xsl-region-body" font-size="9pt">
          <fo:block font-size="14pt" font-weight="bold" space-after="6pt">Field Map Report</fo:block>
          <fo:table table-layout="fixed" width="100%">
            <fo:table-column column-width="35%"/>
            <fo:table-column column-width="65%"/>
            <fo:table-body>
              <fo:table-row font-weight="bold">
                <fo:table-cell><fo:block>Item</fo:block></fo:table-cell>
                <fo:table-cell><fo:block>Value</fo:block></fo:table-cell>
              </fo:table-row>
              <xsl:for-each select="//*[not(*)]">
                <fo:table-row>
                  <fo:table-cell><fo:block><xsl:value-of select="name()"/></fo:block></fo:table-cell>
                  <fo:table-cell><fo:block><xsl:value-of select="."/></fo:block></fo:table-cell>
                </fo:table-row>
              </xsl:for-each>
            </fo:table-body>
          </fo:table>
        </fo:flow>
      </fo:page-sequence>
    </fo:root>
  </xsl:template>
</xsl:stylesheet>

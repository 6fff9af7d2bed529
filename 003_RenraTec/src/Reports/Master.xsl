<?xml version="1.0" encoding="utf-8"?>
<!-- The shared page: the report's header, then every value of the report's XML in a table, and a footer on each page.
     The stylesheet that includes this one names $title and gives the "header" and "footer" templates. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform" xmlns:fo="http://www.w3.org/1999/XSL/Format">
  <xsl:template match="/">
    <fo:root>
      <fo:layout-master-set>
        <fo:simple-page-master master-name="page" page-width="8.5in" page-height="11in" margin="0.5in">
          <fo:region-body margin-bottom="0.3in"/>
          <fo:region-after extent="0.2in"/>
        </fo:simple-page-master>
      </fo:layout-master-set>
      <fo:page-sequence master-reference="page">
        <fo:static-content flow-name="xsl-region-after" font-size="8pt"><xsl:call-template name="footer"/></fo:static-content>
        <fo:flow flow-name="xsl-region-body" font-size="9pt">
          <xsl:call-template name="header"/>
          <fo:table table-layout="fixed" width="100%">
            <fo:table-column column-width="35%"/>
            <fo:table-column column-width="65%"/>
            <fo:table-body>
              <fo:table-row font-weight="bold">
                <fo:table-cell><fo:block>Item</fo:block></fo:table-cell>
                <fo:table-cell><fo:block>Value</fo:block></fo:table-cell>
              </fo:table-row>
              <xsl:apply-templates select="//*[not(*)]" mode="row"/>
            </fo:table-body>
          </fo:table>
        </fo:flow>
      </fo:page-sequence>
    </fo:root>
  </xsl:template>

  <xsl:template match="*" mode="row">
    <xsl:call-template name="row"/>
  </xsl:template>

  <xsl:template name="row">
    <xsl:param name="label" select="name()"/>
    <fo:table-row>
      <fo:table-cell><fo:block><xsl:value-of select="$label"/></fo:block></fo:table-cell>
      <fo:table-cell><fo:block><xsl:value-of select="."/></fo:block></fo:table-cell>
    </fo:table-row>
  </xsl:template>
</xsl:stylesheet>
